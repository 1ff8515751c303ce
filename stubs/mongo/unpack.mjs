// Unpacks @push.rocks/smartmongo 2.2.0 (its CongoDB server only) without installing its own
// dependency tree, which does not resolve from the registry here.
import { execSync } from 'node:child_process';
import { existsSync, mkdirSync, rmSync } from 'node:fs';

const target = 'smartmongo';
if (!existsSync(`${target}/package/dist_ts/congodb/index.js`)) {
  rmSync(target, { recursive: true, force: true });
  mkdirSync(target);
  const tarball = execSync(`npm pack @push.rocks/smartmongo@2.2.0 --silent --pack-destination ${target}`)
    .toString().trim().split('\n').pop();
  execSync(`tar xzf ${tarball}`, { cwd: target });
}
